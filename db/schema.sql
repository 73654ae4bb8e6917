-- The event's database, as DBHelper reads it, and the program's user (see App.config).
CREATE DATABASE IF NOT EXISTS app_db CHARACTER SET utf8mb4;
USE app_db;

-- Registration codes (uuid) of each token.
CREATE TABLE IF NOT EXISTS tp_danmu (
  token VARCHAR(255),
  uuid VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS tp_user (
  id INT PRIMARY KEY,
  nickname VARCHAR(255),
  headimgurl VARCHAR(255)
);

-- Check-ins: one row a guest (uid) and activity (signinid).
CREATE TABLE IF NOT EXISTS tp_signinwall (
  uid INT,
  token VARCHAR(255),
  signinid VARCHAR(255),
  issignin INT,
  signintime INT,
  name VARCHAR(255)
);

-- Winners; addTime holds milliseconds since 1970 UTC as text.
CREATE TABLE IF NOT EXISTS tp_3dwall_lottery (
  id INT AUTO_INCREMENT PRIMARY KEY,
  token VARCHAR(255),
  signinid VARCHAR(255),
  uid INT,
  addTime VARCHAR(255)
);

-- The registration codes are the back end's own: the program only reads them.
CREATE USER IF NOT EXISTS 'app_user'@'%' IDENTIFIED BY 'app_password';
GRANT SELECT ON app_db.tp_danmu TO 'app_user'@'%';
GRANT SELECT, INSERT, DELETE ON app_db.tp_user TO 'app_user'@'%';
GRANT SELECT, INSERT, DELETE ON app_db.tp_signinwall TO 'app_user'@'%';
GRANT SELECT, INSERT, DELETE ON app_db.tp_3dwall_lottery TO 'app_user'@'%';
